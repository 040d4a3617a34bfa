-- Catalogue of the school shop: manufacturers, products and their sales.
CREATE TABLE manufacturer (
    id serial PRIMARY KEY,
    name text NOT NULL
);

CREATE TABLE product (
    id integer PRIMARY KEY,
    title text NOT NULL,
    cost numeric(10,2) NOT NULL,
    description text,
    mainimagepath text,
    manufacturerid integer NOT NULL REFERENCES manufacturer (id)
);

CREATE TABLE productsale (
    id serial PRIMARY KEY,
    saledate timestamp NOT NULL,
    productid integer NOT NULL REFERENCES product (id),
    quantity integer NOT NULL
);

INSERT INTO manufacturer (name) VALUES
    ('Канцмир'),
    ('Школьник'),
    ('Пишем сами');

INSERT INTO product (id, title, cost, description, mainimagepath, manufacturerid) VALUES
    (1, 'Тетрадь в клетку 12 листов', 25.00, 'Тонкая тетрадь для начальной школы', NULL, 1),
    (2, 'Тетрадь в линейку 48 листов', 60.00, 'Общая тетрадь на скрепке', NULL, 2),
    (3, 'Ручка шариковая синяя', 35.50, 'Пишет мягко, не мажет', NULL, 3),
    (4, 'Карандаш чернографитный', 15.00, 'Твёрдость HB', NULL, 1),
    (5, 'Пенал школьный', 450.00, 'Пенал на молнии с двумя отделениями', NULL, 2),
    (6, 'Рюкзак школьный', 2990.00, 'Лёгкий рюкзак с ортопедической спинкой', NULL, 3);

INSERT INTO productsale (saledate, productid, quantity) VALUES
    ('2026-09-01 10:15', 1, 10),
    ('2026-09-02 12:40', 3, 5),
    ('2026-09-05 09:05', 6, 1),
    ('2026-09-10 16:30', 1, 4),
    ('2026-10-01 11:00', 5, 2);
